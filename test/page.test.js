// Drives the page in Debian's Chromium against the site that site.sh serves.
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const fs = require('node:fs');
const { chromium } = require('playwright-core');

const PAGE = 'http://127.0.0.1:8080/Tablet/TransferToClientAccountTablet.aspx';
const TRANSFERS = `${__dirname}/../src/App_Data/Transfers.txt`;
let browser;

before(async () => {
    browser = await chromium.launch({
        executablePath: '/usr/bin/chromium',
        args: ['--no-sandbox', '--disable-gpu', '--disable-background-networking', '--disable-component-update', '--disable-sync'],
    });
});
after(() => browser.close());

// Opens the page for the user with two banks: dialogs are collected in alerts and accepted or dismissed, and
// posts counts the postbacks.
async function open(accept = true) {
    const page = await browser.newPage();
    page.errors = [];
    page.alerts = [];
    page.posts = 0;
    page.on('request', (request) => request.method() === 'POST' && page.posts++);
    page.on('pageerror', (error) => page.errors.push(error.message));
    page.on('requestfailed', (request) => page.errors.push(request.url()));
    page.on('response', (response) => response.status() >= 400 && page.errors.push(response.url()));
    page.on('dialog', (dialog) => {
        page.alerts.push(dialog.message());
        return accept ? dialog.accept() : dialog.dismiss();
    });
    await page.goto(`${PAGE}?UserId=C1001`);
    return page;
}

async function fill(page, amount) {
    await page.selectOption('#cmbExchangesel', 'FO');
    await page.selectOption('#cmbBankSelection', 'City Bank');
    await page.selectOption('#ddlBankacct1', '50022233344');
    await page.fill('#txtAmount', amount);
    await page.fill('#txtNarration', 'Margin payout');
}

// Submits and confirms with the Password/Token; the page posts back only when Auth goes through.
async function transfer(page, token) {
    await page.click('#cmdSubmit');
    assert.ok(await page.isVisible('#divpopupSecondLevelAuth'));
    await page.fill('#txtOtp', token);
    await Promise.all([page.waitForNavigation(), page.click('#btnAuth')]);
    return page.textContent('#lblMessage');
}

const records = () => (fs.existsSync(TRANSFERS) ? fs.readFileSync(TRANSFERS, 'utf8').trim().split('\r\n') : []);

test('opens with no error, with its title and the user\'s choices', async () => {
    const page = await open();
    assert.deepStrictEqual(page.errors, []);
    assert.strictEqual(await page.title(), 'Transfer to Client Account');
    const options = (selector) => page.$$eval(`${selector} option`, (items) => items.map((item) => item.textContent));
    assert.deepStrictEqual(await options('#cmbExchangesel'), ['Select', 'Equity', 'Futures and Options', 'Currency Derivatives']);
    assert.deepStrictEqual(await options('#cmbBankSelection'), ['State Bank', 'City Bank']);
    assert.deepStrictEqual(await options('#ddlBankacct1'), ['30011122233', '50022233344']);
    assert.match(await page.inputValue('#txtDisclaimer'), /registered bank account/);
});

test('a transfer confirmed with the Password/Token is recorded, with the next id each time', async () => {
    const page = await open();
    const ids = [];
    for (const amount of ['2500.50', '75']) {
        await fill(page, amount);
        const message = await transfer(page, '4711');
        const record = records().pop().split('\t');
        assert.deepStrictEqual(record.slice(1, 7), ['C1001', 'FO', 'City Bank', '50022233344', amount, 'Margin payout']);
        assert.ok(message.endsWith(`Transaction Id: ${record[0]}`), message);
        ids.push(Number(record[0]));
    }
    assert.strictEqual(ids[1], ids[0] + 1);
});

test('Clear empties the fields only when confirmed', async () => {
    for (const accept of [false, true]) {
        const page = await open(accept);
        await fill(page, '10');
        await page.click('#cmdClear');
        assert.strictEqual(await page.inputValue('#txtAmount'), accept ? '' : '10');
        assert.strictEqual(await page.inputValue('#txtNarration'), accept ? '' : 'Margin payout');
        assert.strictEqual(await page.inputValue('#cmbExchangesel'), accept ? 'Select' : 'FO');
        assert.strictEqual(page.posts, 0);
    }
});

test('Cancel hides the popup and empties the Password/Token without posting', async () => {
    const page = await open();
    await fill(page, '10');
    await page.click('#cmdSubmit');
    await page.fill('#txtOtp', '4711');
    await page.click('#btnCancl');
    assert.ok(await page.isHidden('#divpopupSecondLevelAuth'));
    assert.strictEqual(await page.inputValue('#txtOtp'), '');
    assert.strictEqual(page.posts, 0);
});

test('the client checks stop a submit before it posts', async () => {
    const page = await open();
    await page.click('#cmdSubmit');
    await fill(page, '0');
    await page.click('#cmdSubmit');
    await page.fill('#txtAmount', '10');
    await page.click('#cmdSubmit');
    await page.click('#btnAuth');
    assert.deepStrictEqual(page.alerts.map((alert) => alert.split('\n\n')), [
        ['Payment Gateway', 'Please select Product'],
        ['Payment Gateway', 'Please enter valid Amount'],
        ['Payment Gateway', 'Please enter Password/Token'],
    ]);
    assert.strictEqual(page.posts, 0);
});

test('the server refuses a wrong Password/Token or amount and records nothing', async () => {
    const page = await open();
    const count = records().length;
    await fill(page, '10');
    assert.strictEqual(await transfer(page, '0000'), 'Invalid Password/Token');
    await page.evaluate(() => { window.validateForm = () => true; });
    await fill(page, '-5');
    assert.strictEqual(await transfer(page, '4711'), 'Please enter a valid Amount.');
    assert.strictEqual(records().length, count);
});
